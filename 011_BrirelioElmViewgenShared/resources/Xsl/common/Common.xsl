<?xml version="1.0" encoding="utf-8"?>
<!-- Shared part of every report: the parameters every report gets, the page frame, the labels
     and the company block. The report itself defines the variable "messages" (the root element
     of its labels, one child per key holding <de>, <fr> and <it>) and the named template
     "content" (the body). -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:fo="http://www.w3.org/1999/XSL/Format">
  <xsl:output method="xml" encoding="utf-8"/>

  <xsl:param name="language" select="'de'"/>
  <xsl:param name="currentDate"/>
  <xsl:param name="filename"/>
  <xsl:param name="Generator"/>
  <xsl:param name="Version"/>
  <xsl:param name="backgroundImage"/>
  <xsl:param name="tempDir"/>

  <xsl:template match="/">
    <fo:root xsl:use-attribute-sets="text">
      <fo:layout-master-set>
        <fo:simple-page-master master-name="A4" xsl:use-attribute-sets="page">
          <fo:region-body xsl:use-attribute-sets="page-body">
            <xsl:if test="$backgroundImage != ''">
              <xsl:attribute name="background-image">url('<xsl:value-of select="$backgroundImage"/>')</xsl:attribute>
            </xsl:if>
          </fo:region-body>
          <fo:region-after xsl:use-attribute-sets="page-footer"/>
        </fo:simple-page-master>
      </fo:layout-master-set>
      <fo:page-sequence master-reference="A4">
        <fo:static-content flow-name="xsl-region-after">
          <fo:block xsl:use-attribute-sets="small" text-align-last="justify">
            <xsl:value-of select="concat($filename, ' - ', $currentDate)"/>
            <fo:leader/>
            <xsl:value-of select="concat($Generator, ' ', $Version, ' - ')"/>
            <fo:page-number/>
          </fo:block>
        </fo:static-content>
        <fo:flow flow-name="xsl-region-body">
          <xsl:call-template name="content"/>
        </fo:flow>
      </fo:page-sequence>
    </fo:root>
  </xsl:template>

  <!-- The label of the key in the chosen language, German when that is missing. -->
  <xsl:template name="msg">
    <xsl:param name="key"/>
    <xsl:variable name="entry" select="$messages/*[@key = $key]"/>
    <xsl:choose>
      <xsl:when test="$entry/*[local-name() = $language]">
        <xsl:value-of select="$entry/*[local-name() = $language]"/>
      </xsl:when>
      <xsl:otherwise>
        <xsl:value-of select="$entry/*[local-name() = 'de']"/>
      </xsl:otherwise>
    </xsl:choose>
  </xsl:template>

  <!-- The report's title, then the company's name, address and UID. -->
  <xsl:template name="header">
    <xsl:param name="logo"/>
    <xsl:if test="$logo != ''">
      <fo:block><fo:external-graphic src="url('{$logo}')" content-height="10mm" content-width="30mm"/></fo:block>
    </xsl:if>
    <fo:block xsl:use-attribute-sets="title">
      <xsl:call-template name="msg"><xsl:with-param name="key" select="'title'"/></xsl:call-template>
    </fo:block>
    <xsl:for-each select="(//*[local-name() = 'Company'])[1]/*[local-name() = 'CompanyDescription']">
      <fo:block font-weight="bold"><xsl:value-of select="*[local-name() = 'Name']/*[1]"/></fo:block>
      <xsl:for-each select="*[local-name() = 'Address']">
        <fo:block>
          <xsl:value-of select="concat(*[local-name() = 'Street'], ', ', *[local-name() = 'ZIP-Code'], ' ', *[local-name() = 'City'])"/>
        </fo:block>
      </xsl:for-each>
      <fo:block><xsl:value-of select="*[local-name() = 'UID-BFS']"/></fo:block>
    </xsl:for-each>
  </xsl:template>

  <!-- A header cell with the label of the key. -->
  <xsl:template name="head-cell">
    <xsl:param name="key"/>
    <fo:table-cell xsl:use-attribute-sets="head-cell">
      <fo:block><xsl:call-template name="msg"><xsl:with-param name="key" select="$key"/></xsl:call-template></fo:block>
    </fo:table-cell>
  </xsl:template>

  <!-- A cell with the value, numbers aligned right. -->
  <xsl:template name="cell">
    <xsl:param name="value"/>
    <xsl:param name="align" select="'start'"/>
    <fo:table-cell xsl:use-attribute-sets="cell" text-align="{$align}">
      <fo:block><xsl:value-of select="$value"/></fo:block>
    </fo:table-cell>
  </xsl:template>
</xsl:stylesheet>
