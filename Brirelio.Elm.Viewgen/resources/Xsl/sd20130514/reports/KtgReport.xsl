<?xml version="1.0" encoding="utf-8"?>
<!-- KTG report: per KTG institution, every person's KTG code and insured income, with the total. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:fo="http://www.w3.org/1999/XSL/Format">
  <xsl:include href="page-attributes.xsl"/>
  <xsl:include href="text-attributes.xsl"/>
  <xsl:include href="Common.xsl"/>

  <xsl:variable name="messages" select="document('KtgReport-messages.xml')/*"/>

  <xsl:template name="content">
    <xsl:call-template name="header"/>
    <xsl:call-template name="institution-report">
      <xsl:with-param name="kind" select="'KTG-AMC'"/>
      <xsl:with-param name="code" select="'KTG-AMC-Code'"/>
      <xsl:with-param name="fig1" select="'KTG-AMC-Income'"/>
    </xsl:call-template>
  </xsl:template>
</xsl:stylesheet>
