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

  <!-- The institution in context: its kind (label "institution") and name, its branch, customer
       and contract numbers where it has them, then the accounting year. -->
  <xsl:template name="institution">
    <fo:block xsl:use-attribute-sets="heading">
      <xsl:call-template name="msg"><xsl:with-param name="key" select="'institution'"/></xsl:call-template>
      <xsl:for-each select="*[local-name() = 'InsuranceCompanyName']"><xsl:value-of select="concat(': ', .)"/></xsl:for-each>
    </fo:block>
    <xsl:call-template name="field">
      <xsl:with-param name="key" select="'branch'"/>
      <xsl:with-param name="value" select="*[local-name() = 'AKCCBranchNumber' or local-name() = 'FAKCAFBranchNumber']"/>
    </xsl:call-template>
    <xsl:call-template name="field">
      <xsl:with-param name="key" select="'customer'"/>
      <xsl:with-param name="value" select="*[local-name() = 'AKCCCustomerNumber' or local-name() = 'FAKCAFCustomerNumber' or local-name() = 'CustomerIdentity']"/>
    </xsl:call-template>
    <xsl:call-template name="field">
      <xsl:with-param name="key" select="'contract'"/>
      <xsl:with-param name="value" select="*[local-name() = 'ContractIdentity']"/>
    </xsl:call-template>
    <xsl:call-template name="field">
      <xsl:with-param name="key" select="'year'"/>
      <xsl:with-param name="value" select="//*[local-name() = 'AccountingPeriod']"/>
    </xsl:call-template>
  </xsl:template>

  <!-- A line "label: value", left out when the value is empty. -->
  <xsl:template name="field">
    <xsl:param name="key"/>
    <xsl:param name="value"/>
    <xsl:if test="string($value) != ''">
      <fo:block>
        <xsl:call-template name="msg"><xsl:with-param name="key" select="$key"/></xsl:call-template>
        <xsl:value-of select="concat(': ', $value)"/>
      </fo:block>
    </xsl:if>
  </xsl:template>

  <!-- Per institution of the kind (e.g. 'AHV-AVS'): the institution, then one row per salary
       ("kind-Salary") of it that holds the figure fig1: the person, the period, the code (when
       named), fig1 and fig2 (when named), with the totals of the figures. The labels of code and
       figures are keyed by their element names. -->
  <xsl:template name="institution-report">
    <xsl:param name="kind"/>
    <xsl:param name="code"/>
    <xsl:param name="fig1"/>
    <xsl:param name="fig2"/>
    <xsl:for-each select="//*[local-name() = 'Institutions']/*[local-name() = $kind]">
      <xsl:variable name="salaries" select="//*[local-name() = concat($kind, '-Salary')][@institutionIDRef = current()/@institutionID][*[local-name() = $fig1]]"/>
      <xsl:call-template name="institution"/>
      <fo:table xsl:use-attribute-sets="table" space-before="5mm">
        <fo:table-column column-width="22%"/>
        <fo:table-column column-width="17%"/>
        <fo:table-column column-width="25%"/>
        <xsl:variable name="width" select="concat(36 div (1 + number($code != '') + number($fig2 != '')), '%')"/>
        <xsl:if test="$code != ''"><fo:table-column column-width="{$width}"/></xsl:if>
        <fo:table-column column-width="{$width}"/>
        <xsl:if test="$fig2 != ''"><fo:table-column column-width="{$width}"/></xsl:if>
        <fo:table-header>
          <fo:table-row>
            <xsl:call-template name="person-head"/>
            <xsl:if test="$code != ''"><xsl:call-template name="head-cell"><xsl:with-param name="key" select="$code"/></xsl:call-template></xsl:if>
            <xsl:call-template name="head-cell"><xsl:with-param name="key" select="$fig1"/></xsl:call-template>
            <xsl:if test="$fig2 != ''"><xsl:call-template name="head-cell"><xsl:with-param name="key" select="$fig2"/></xsl:call-template></xsl:if>
          </fo:table-row>
        </fo:table-header>
        <fo:table-body>
          <xsl:for-each select="$salaries">
            <fo:table-row>
              <xsl:call-template name="person-cells"/>
              <xsl:if test="$code != ''"><xsl:call-template name="cell"><xsl:with-param name="value" select="*[local-name() = $code]"/></xsl:call-template></xsl:if>
              <xsl:call-template name="cell"><xsl:with-param name="value" select="*[local-name() = $fig1]"/><xsl:with-param name="align" select="'end'"/></xsl:call-template>
              <xsl:if test="$fig2 != ''"><xsl:call-template name="cell"><xsl:with-param name="value" select="*[local-name() = $fig2]"/><xsl:with-param name="align" select="'end'"/></xsl:call-template></xsl:if>
            </fo:table-row>
          </xsl:for-each>
          <fo:table-row font-weight="bold">
            <fo:table-cell xsl:use-attribute-sets="cell" number-columns-spanned="{3 + number($code != '')}">
              <fo:block><xsl:call-template name="msg"><xsl:with-param name="key" select="'total'"/></xsl:call-template></fo:block>
            </fo:table-cell>
            <xsl:call-template name="cell"><xsl:with-param name="value" select="format-number(sum($salaries/*[local-name() = $fig1]), '0.00')"/><xsl:with-param name="align" select="'end'"/></xsl:call-template>
            <xsl:if test="$fig2 != ''"><xsl:call-template name="cell"><xsl:with-param name="value" select="format-number(sum($salaries/*[local-name() = $fig2]), '0.00')"/><xsl:with-param name="align" select="'end'"/></xsl:call-template></xsl:if>
          </fo:table-row>
        </fo:table-body>
      </fo:table>
    </xsl:for-each>
  </xsl:template>

  <!-- The header cells name, social insurance number and period of a table of salaries. -->
  <xsl:template name="person-head">
    <xsl:call-template name="head-cell"><xsl:with-param name="key" select="'name'"/></xsl:call-template>
    <xsl:call-template name="head-cell"><xsl:with-param name="key" select="'ssn'"/></xsl:call-template>
    <xsl:call-template name="head-cell"><xsl:with-param name="key" select="'period'"/></xsl:call-template>
  </xsl:template>

  <!-- The cells of person-head for the salary in context. -->
  <xsl:template name="person-cells">
    <xsl:variable name="person" select="../../*[local-name() = 'Particulars']"/>
    <xsl:call-template name="cell"><xsl:with-param name="value" select="concat($person/*[local-name() = 'Lastname'], ', ', $person/*[local-name() = 'Firstname'])"/></xsl:call-template>
    <xsl:call-template name="cell"><xsl:with-param name="value" select="$person//*[local-name() = 'SV-AS-Number']"/></xsl:call-template>
    <xsl:call-template name="cell"><xsl:with-param name="value" select="concat(*[local-name() = 'Period']/*[1], ' - ', *[local-name() = 'Period']/*[2])"/></xsl:call-template>
  </xsl:template>
</xsl:stylesheet>
